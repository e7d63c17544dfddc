-- The database of Database1Entities6 (SQLite); start.sh makes App_Data/Database1.sqlite from it when that is missing.
CREATE TABLE Users (Id INTEGER PRIMARY KEY, Email TEXT, Password TEXT, Name TEXT, DOB DATETIME, Gender TEXT, Status TEXT, About TEXT, Interests TEXT, DP TEXT);
CREATE TABLE Posts (Id INTEGER PRIMARY KEY, Post1 TEXT, Date DATETIME, P_Id INTEGER REFERENCES Users, Likes INTEGER, Dislikes INTEGER, Type TEXT, ImagePath TEXT);
CREATE TABLE Comments (Id INTEGER PRIMARY KEY, P_Id INTEGER REFERENCES Posts, U_Id INTEGER REFERENCES Users, Comment1 TEXT, Date DATETIME, [Like] INTEGER, Dislike INTEGER);
CREATE TABLE Follows (Id INTEGER PRIMARY KEY, UID INTEGER REFERENCES Users, F_ID INTEGER REFERENCES Users);
